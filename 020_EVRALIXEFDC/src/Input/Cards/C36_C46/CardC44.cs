/*
 * Reads and writes the C44 card, which holds each toxic class's sorption option, pore-water and
 * water-to-bed diffusion rates, and particle mixing rate and depth, with one data line per
 * chemical fate class. GetHeader builds the fixed comment block and column titles. Read starts
 * with ctx.Index on the card's header line, consumes one line per class by advancing that shared
 * index, and hands projects that meet the version test to ReadNew. Write emits NT, ISTOC, DIFTOX,
 * DIFTOXS, PDIFTOX and DPDFTOX in that order, followed by an optional class name. The card is
 * checked in only if no data line failed, and each failing line is logged with its 1-based class
 * number.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.ChemFate;
using System;
using System.IO;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
	public class CardC44 : EfdcCard
	{
		public override string CardId
		{
			get { return "C44"; }
		}

		#region Methods

		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();
			writer.WriteLine(strSeparator);
			writer.WriteLine("C44 TOXIC SORPTION OPTION, DIFFUSION AND MIXING");
			writer.WriteLine("*");
			writer.WriteLine("*       NT: TOXIC CONTAMINANT NUMBER ID");
			writer.WriteLine("*    ISTOC: 0 INORGANIC SOLIDS BASED PARTITIONING ONLY (Kd APPROACH)");
			writer.WriteLine("*           1 ORGANIC CARBON BASED SORPTION (Koc APPROACH) WITH USER SPECIFIED POC");
			writer.WriteLine("*           2 ORGANIC CARBON BASED SORPTION (Koc APPROACH) FOR POC FRACTIONALLY");
			writer.WriteLine("*             DISTRIBUTED TO INORGANIC SEDIMENT CLASSES AND DOC (3-PHASE)");
			writer.WriteLine("*           3 ORGANIC CARBON BASED SORPTION (Koc APPROACH) FOR POC FRACTIONALLY");
			writer.WriteLine("*             DISTRIBUTED TO INORGANIC SEDIMENT CLASSES WITHOUT DOC (2-PHASE)");
			writer.WriteLine("*   DIFTOX:   DIFFUSION COEFF FOR TOXICANT IN SED BED PORE WATER (M^2/s)");
			writer.WriteLine("*   DIFTOXS:  DIFFUSION COEFF FOR TOXICANT BETWEEN WATER COLUMN AND");
			writer.WriteLine("*              PORE WATER IN TOP LAYER OF THE BED(M^2/s)");
			writer.WriteLine("*              > 0.0 INTERPRET AS DIFFUSION COEFFICIENT (M^2/s)");
			writer.WriteLine("*              < 0.0 INTERPRET AS FLUX VELOCITY (m/s)");
			writer.WriteLine("*   PDIFTOX:  PARTICLE MIXING DIFFUSION COEFF FOR TOXICANT IN SED BED (M^2/s)");
			writer.WriteLine("*             (if negative use zonal files PARTMIX.INP and PMXMAP.INP)");
			writer.WriteLine("*   DPDIFTOX: DEPTH IN BED OVER WHICH PARTICLE MIXING IS ACTIVE (m)");
			writer.WriteLine("*");
			writer.WriteLine("C44        NT     ISTOC     DIFTOX  DIFTOXS   PDIFTOX   DPDFTOX ! ID");
			return writer.ToString();
		}

		public override void Read(CardReadContext ctx)
		{
			// Projects at EE version 8.3 or later, at or after V20170914 and not GVC use ReadNew's
			// fixed six-column layout. All other projects use the legacy parser below, which also
			// accepts a wider layout.
			if (ctx.Model.ProjEEVer >= 8.3 && ctx.Model.ProjVersion >= Versions.V20170914 && !ctx.Model.IsEFDC_GVC)
			{
				ReadNew(ctx);
				return;
			}

			var tcx = ctx.Model;
			string[] Items;
			string comment = "", curLine;
			int Count;
			int Error = 0;
			// Index still points at the header line here, so thisLine is the header text, and the
			// layout test below inspects it.
			var thisLine = ctx.Lines[ctx.Index];

			// Only read card if chem fate is active
			if (tcx.ChemFate.ClassCount > 0)
			{
				// With no classes, no lines are consumed and Error stays 0, so the card is still
				// checked in.
				for (int p = 0; p < tcx.ChemFate.ClassCount; p++)
				{
					// Pre-increment moves onto the next data line and leaves ctx.Index on the last
					// line consumed.
					curLine = ctx.Lines[++ctx.Index];
					// Items[0] holds NT but is never read, because the target class is chosen by
					// the line's position p, not by its ID.
					Count = InputUtilities.ParseDataLine(curLine, out Items, out comment, true);

					try
					{
						var thisClass = tcx.ChemFate.Classes[p];
						// A header naming PDIFTOX plus a line of at least 10 fields marks the wide
						// layout. Fields 1-3 are ISTOC, volatilization multiplier and molecular
						// weight, fields 4-5 are skipped, and the diffusion and mixing values come
						// from fields 6-9.
						if (thisLine.Contains("PDIFTOX") && Count >= 10)
						{
							thisClass.Partitioning.ISTOC = Parse.ParseInt(Items[1], thisClass.Partitioning.ISTOC);
							thisClass.Volatilization.Multiplier = (float)Parse.ParseDblSafe(Items[2], thisClass.Volatilization.Multiplier);
							thisClass.Volatilization.MolecularWeight = (float)Parse.ParseDblSafe(Items[3], thisClass.Volatilization.MolecularWeight);
							thisClass.DiffRatePorewater = Parse.ParseDblSafe(Items[6], thisClass.DiffRatePorewater);
							thisClass.DiffRateSedWater = Parse.ParseDblSafe(Items[7], thisClass.DiffRateSedWater);
							thisClass.ParticleMixing.Rate = Parse.ParseDblSafe(Items[8], thisClass.ParticleMixing.Rate);
							thisClass.ParticleMixing.Depth = Parse.ParseDblSafe(Items[9], thisClass.ParticleMixing.Depth);
						}
						else
						{
							// Short layout: ISTOC and the four diffusion and mixing values sit in
							// fields 1-5. A line with fewer than six fields throws on indexing and
							// is handled by the catch.
							thisClass.Partitioning.ISTOC = Parse.ParseInt(Items[1], thisClass.Partitioning.ISTOC);
							thisClass.DiffRatePorewater = Parse.ParseDblSafe(Items[2], thisClass.DiffRatePorewater);
							thisClass.DiffRateSedWater = Parse.ParseDblSafe(Items[3], thisClass.DiffRateSedWater);
							thisClass.ParticleMixing.Rate = Parse.ParseDblSafe(Items[4], thisClass.ParticleMixing.Rate);
							thisClass.ParticleMixing.Depth = Parse.ParseDblSafe(Items[5], thisClass.ParticleMixing.Depth);
						}
					}
					catch
					{
						// A failed line only bumps the count, and the loop goes on to the next
						// class, so later classes still read their own lines.
						Error++;
						InputMaster.AddToErrorLog(ctx.CardId, p + 1, 2);
					}
				}
			}

			if (Error == 0)
			{
				InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		/// <summary>
		/// Reads the same short six-field layout as the legacy branch, with no header-based layout
		/// check, again consuming exactly ClassCount lines.
		/// </summary>
		public void ReadNew(CardReadContext ctx)
		{
			var tcx = ctx.Model;
			string[] Items;
			string comment = "";
			int Count;
			int Error = 0;
			var thisLine = ctx.Lines[ctx.Index];

			// Only read card if chem fate is active
			if (tcx.ChemFate.ClassCount > 0)
			{
				for (int p = 0; p < tcx.ChemFate.ClassCount; p++)
				{
					Count = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out Items, out comment, true);

					try
					{
						var thisClass = tcx.ChemFate.Classes[p];
						thisClass.Partitioning.ISTOC = Parse.ParseInt(Items[1], thisClass.Partitioning.ISTOC);
						thisClass.DiffRatePorewater = Parse.ParseDblSafe(Items[2], thisClass.DiffRatePorewater);
						thisClass.DiffRateSedWater = Parse.ParseDblSafe(Items[3], thisClass.DiffRateSedWater);
						thisClass.ParticleMixing.Rate = Parse.ParseDblSafe(Items[4], thisClass.ParticleMixing.Rate);
						thisClass.ParticleMixing.Depth = Parse.ParseDblSafe(Items[5], thisClass.ParticleMixing.Depth);
					}
					catch
					{
						Error++;
						InputMaster.AddToErrorLog(ctx.CardId, p + 1, 2);
					}
				}
			}

			if (Error == 0)
			{
				InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		public override void Write(CardWriteContext ctx)
		{
			var tcx = ctx.Model;
			var writer = ctx.Writer;
			var fate = tcx.ChemFate;
			if (tcx.ChemFate.ClassCount > 0)
			{
				// Every column is 9 wide. FormatInt and FormatExpG return format strings that
				// writer.Write fills with the values.
				int iw = 9;
				string frmI = MasterWrite.FormatInt(iw);
				string frmD = MasterWrite.FormatExpG(iw);

				for (int p = 0; p < fate.Classes.Count; p++)
				{
					var tc = fate.Classes[p];
					// NTOXN is written as the NT column, prefixed by the shared indent.
					writer.Write(MasterWrite.formatIndent + frmI, tc.NTOXN);
					writer.Write(frmI, tc.Partitioning.ISTOC);
					writer.Write(frmD, tc.DiffRatePorewater);
					writer.Write(frmD, tc.DiffRateSedWater);
					writer.Write(frmD, tc.ParticleMixing.Rate);
					writer.Write(frmD, tc.ParticleMixing.Depth);
					// The trailing "! name" is added only for named classes and fills the header's
					// "! ID" column.
					if (!string.IsNullOrEmpty(tc.Name)) writer.Write(" ! {0}", tc.Name);
					writer.WriteLine();
				}
			}
		}

		#endregion
	}
}
