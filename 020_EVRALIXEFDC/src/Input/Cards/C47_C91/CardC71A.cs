/*
 * Reads and writes the C71A sediment bed contouring card, a single data line of eleven integers.
 * The second value is stored as the Explorer sediment-bed output frequency, and the others go to
 * fields on model.Dummy in header order. When this card is present, its Read supplies the
 * frequency and NPBPH that C71's Read would otherwise set as defaults.
 */
using System;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	public class CardC71A:EfdcCard
	{
		public override string CardId { get => "C71A"; }
		public override string GetHeader(Model model, Enums.InputFormat fileFormat)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(strSeparator);
			sw.WriteLine("C71A CONTROLS FOR HORIZONTAL PLANE SEDIMENT BED PROPERTIES CONTOURING");
			sw.WriteLine("*");
			sw.WriteLine("*  ISBPH:    NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("* ISBEXP:  0 >0 EXPLORER BINARY FORMAT, OUTPUT FREQUENCY");
			sw.WriteLine("*  NPBPH:    NOT USED");
			sw.WriteLine("* ISRBPH:    NOT USED");
			sw.WriteLine("* ISBBDN:    NOT USED");
			sw.WriteLine("* ISBLAY:    NOT USED");
			sw.WriteLine("* ISBPOR:    NOT USED");
			sw.WriteLine("*  SBSED:    NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*");
			sw.WriteLine("* ISBSED:    NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*");
			sw.WriteLine("* ISBVDR:    NOT USED");
			sw.WriteLine("* ISBARD:    NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*");
			sw.WriteLine("C71A  ISBPH  ISBEXP   NPBPH  ISRBPH  ISBBDN  ISBLAY  ISBPOR  ISBSED  ISBSND  ISBVDR  ISBARD");
			return sw.ToString();
		}

		/// <summary>
		/// Needs at least eleven values (n &gt; 10); with fewer, the card is logged with code 1,
		/// nothing is assigned and no check-in is recorded.
		/// </summary>
		public override void Read(CardReadContext ctx)
		{
			var model = ctx.Model;
			string line = ctx.Lines[ctx.Index];
			int error = 0;
			ctx.Index++;
			int n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out var data, out _, true);

			if (n > 10)
			{
				try
				{
					model.Dummy.ISBPH = Parse.ParseInt(data[0], model.Dummy.ISBPH);
					// The ISBEXP column of the header maps here, to the Explorer linkage settings
					// rather than to a model.Dummy field.
					model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = Parse.ParseInt(data[1], model.JsonInputData.Linkages.Explorer.SedimentBedFrequency);
					model.Dummy.NPBPH = Parse.ParseInt(data[2], model.Dummy.NPBPH);
					model.Dummy.ISRBPH = Parse.ParseInt(data[3], model.Dummy.ISRBPH);
					model.Dummy.ISBBDN = Parse.ParseInt(data[4], model.Dummy.ISBBDN);
					model.Dummy.ISBLAY = Parse.ParseInt(data[5], model.Dummy.ISBLAY);
					model.Dummy.ISBPOR = Parse.ParseInt(data[6], model.Dummy.ISBPOR);
					model.Dummy.ISBSED = Parse.ParseInt(data[7], model.Dummy.ISBSED);
					model.Dummy.ISBSND = Parse.ParseInt(data[8], model.Dummy.ISBSND);
					model.Dummy.ISBVDR = Parse.ParseInt(data[9], model.Dummy.ISBVDR);
					model.Dummy.ISBARD = Parse.ParseInt(data[10], model.Dummy.ISBARD);
				}
				catch
				{
					// A failure partway through leaves the earlier fields updated and the later
					// ones unchanged.
					error++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
				}
			}
			else
			{
				error++;
				InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
			}

			if (error == 0) InputMaster.AddToCheckin(ctx.CardId);
		}

		public override void Write(CardWriteContext ctx)
		{
			var sw = ctx.Writer;
			var model = ctx.Model;
			int numSp = 7;
			string fs = MasterWrite.FormatInt(numSp);
			
			// The frequency and ISBPH are zeroed only when cohesive and non-cohesive sediments are
			// both disabled and KB is below 2, and this changes the model, not just the output;
			// with KB = 3 and no sediments, both values are written unchanged.
			if (!model.SedimentModule.SedOrg.Cohesives.Enabled && !model.SedimentModule.SedOrg.NonCohesives.Enabled && model.KB < 2)
			{
				model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 0;
				model.Dummy.ISBPH = 0;
			}

			sw.Write(MasterWrite.formatIndent + fs, model.Dummy.ISBPH);
			sw.Write(fs, model.JsonInputData.Linkages.Explorer.SedimentBedFrequency);
			sw.Write(fs, model.Dummy.NPBPH);
			sw.Write(fs, model.Dummy.ISRBPH);
			sw.Write(fs, model.Dummy.ISBBDN);
			sw.Write(fs, model.Dummy.ISBLAY);
			sw.Write(fs, model.Dummy.ISBPOR);
			sw.Write(fs, model.Dummy.ISBSED);
			sw.Write(fs, model.Dummy.ISBSND);
			sw.Write(fs, model.Dummy.ISBVDR);
			// WriteLine with the format writes the eleventh value and ends the line.
			sw.WriteLine(fs, model.Dummy.ISBARD);
		}
	}
}
