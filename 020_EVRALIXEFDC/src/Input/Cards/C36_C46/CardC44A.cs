/*
 * Reads and writes the C44A card of pore-water toxic solution switches and flux accumulation
 * settings, which are stored once on ChemFate rather than per class. The card applies only to GVC
 * models with at least one chemical class. ShouldWrite tests exactly that, and Read consumes its
 * single data line only under the same test. The four integer fields map in order to IADTOXDP,
 * IADTOXCOR, ISTOXALL and NSTOXALL for both reading and writing.
 */
using EVRALIX.Common;
using System.IO;
using static EVRALIX.EFDC.Constants.Enums;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
	public class CardC44A : EfdcCard
	{
		public override string CardId
		{
			get { return "C44A"; }
		}

		#region Methods

		public override string GetHeader(Model model, InputFormat fileFormat)
		{
			var writer = new StringWriter();
			writer.WriteLine(strSeparator);
			writer.WriteLine("C44A POREWATER TOXICS ADVECTION AND DIFFUSION SOLUTION SWITCHES");
			writer.WriteLine("*    AND DIAGNOSTIC/MASS BALANCE FLUX SWITHCHES");
			writer.WriteLine("*");
			writer.WriteLine("*     IADTOXDP:   0 FOR STANDARD SINGLE PRECISION SOLUTION");
			writer.WriteLine("*                 1 FOR DOUBLE PRECISION SOLUTION");
			writer.WriteLine("*     IADTOXCOR:  0 NOT CORRECTION OF SINGLE PRECISION SOLUTION");
			writer.WriteLine("*                 1 MASS WEIGHTED CORRECTION OF SINGLE PRECISION SOLUTION");
			writer.WriteLine("*                 2 MASS CHANGE WEIGHTED CORRECTION OF SINGLE PRECISION SOLUTION");
			writer.WriteLine("*     ISTOXALL:   1 TO ACTIVATE ACCUMULATION OF TOXIC FLUXES");
			writer.WriteLine("*     NSTOXALL:     NUMBER OF WRITES OF ACCUMULATED FLUXES PER REFERENCE TIME PERIOD");
			writer.WriteLine("*");
			writer.WriteLine("C44A IADTOXDP IADTOXCOR  ISTOXALL  NSTOXALL");
			return writer.ToString();
		}

		public override void Read(CardReadContext ctx)
		{
			var tcx = ctx.Model;
			string[] Items;
			string comment = "", curLine;
			int Count;
			int Error = 0;
			var thisLine = ctx.Lines[ctx.Index];

			// Only read card if chem fate is active
			if (tcx.IsEFDC_GVC && tcx.ChemFate.ClassCount > 0)
			{
				// Moves ctx.Index onto the card's one data line.
				curLine = ctx.Lines[++ctx.Index];
				Count = InputUtilities.ParseDataLine(curLine, out Items, out comment, true);

				try
				{
					tcx.ChemFate.IADTOXDP = Parse.ParseInt(Items[0], tcx.ChemFate.IADTOXDP);
					tcx.ChemFate.IADTOXCOR = Parse.ParseInt(Items[1], tcx.ChemFate.IADTOXCOR);
					tcx.ChemFate.ISTOXALL = Parse.ParseInt(Items[2], tcx.ChemFate.ISTOXALL);
					tcx.ChemFate.NSTOXALL = Parse.ParseInt(Items[3], tcx.ChemFate.NSTOXALL);
				}
				catch
				{
					Error++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
				}
			}

			if (Error == 0)
			{
				InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		public override bool ShouldWrite(Model model, InputFormat fileFormat)
		{
			// Same condition Read uses to decide whether a data line is present.
			return model.IsEFDC_GVC && model.ChemFate.ClassCount > 0;
		}

		public override void Write(CardWriteContext ctx)
		{
			var tcx = ctx.Model;
			var writer = ctx.Writer;
			var fate = tcx.ChemFate;

			// Only the class count is checked here; the GVC condition sits in ShouldWrite.
			if (tcx.ChemFate.ClassCount > 0)
			{
				// Columns here are 7 wide, narrower than the 9 used by C44 and C45.
				int iw = 7;
				string frmI = MasterWrite.FormatInt(iw);

				writer.Write(MasterWrite.formatIndent + frmI, fate.IADTOXDP);
				writer.Write(frmI, fate.IADTOXCOR);
				writer.Write(frmI, fate.ISTOXALL);
				writer.Write(frmI, fate.NSTOXALL);
				writer.WriteLine();
			}
		}

		#endregion
	}
}
