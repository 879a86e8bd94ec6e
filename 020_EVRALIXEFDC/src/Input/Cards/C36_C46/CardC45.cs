/*
 * Reads and writes the C45 card of sediment-dependent partitioning parameters. Each chemical class
 * has NSED cohesive lines followed by NSND noncohesive lines, mapped to per-sediment array slots
 * gi, where gi is t for cohesive lines and t + NSED for noncohesive ones. Read resizes the
 * ChemFate arrays first, fills them, and then, when chem fate is enabled, derives the IsVarParW
 * and IsVarParB flags. Write relies on those flags to negate the coefficients, which the header
 * describes as the signal to read the spatially varying PARTITIONW.INP and PARTITIONB.INP files.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.ChemFate;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
	public class CardC45 : EfdcCard
	{
		public override string CardId
		{
			get { return "C45"; }
		}

		#region Methods

		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();
			writer.WriteLine(strSeparator);
			writer.WriteLine("C45 TOXIC CONTAMINANT SEDIMENT INTERACTION PARAMETERS");
			writer.WriteLine("*");
			writer.WriteLine("*       NT: TOXIC CONTAMINANT NUMBER ID.  NSED+NSND LINES OF DATA PER TOXIC");
			writer.WriteLine("*       NS: SEDIMENT CLASS NUMBER ID.     NSED+NSND LINES OF DATA PER TOXIC");
			writer.WriteLine("*");
			writer.WriteLine("*  ITXPARW: 0 FOR NORMAL WC PARTITIONING");
			writer.WriteLine("*           1 FOR SOLIDS DEPENDENT WC PARTITIONING    TOXPAR=TOXPARW*(CSED**CONPARW)");
			writer.WriteLine("*           FOR SEDIMENT BED ITXPARB AND CONPARB ARE NOT USED SO REMOVED HERE");
			writer.WriteLine("*  CONPARW: EXPONENT IN  TOXPAR=TOXPARW*(CSED**CONPARW) IF ITXPARW=1");
			writer.WriteLine("*  TOXPARW: WATER COLUMN PARTITIONING COEFFICIENT    (liters/mg)");
			writer.WriteLine("*           IF TOXPARW < 0 THEN READ SPATIALLY VARYING FILE 'PARTITIONW.INP'");
			writer.WriteLine("*           ITXPARW=0 - EQUILIBRIUM PARTITIONING COEFFICIENT");
			writer.WriteLine("*           ITXPARW=1 - SOLIDS ADJUSTED PARTITIONING COEFFICIENT");
			writer.WriteLine("*  TOXPARB: SEDIMENT BED PARTITIONING COEFFICIENT    (liters/mg)");
			writer.WriteLine("*           IF TOXPARB < 0 THEN READ SPATIALLY VARYING FILE 'PARTITIONB.INP'");
			writer.WriteLine("*");
			writer.WriteLine("C45        NT        NS   ITXPARW   CONPARW   TOXPARW   TOXPARB ! ID");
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
			int gi = 0;
			// The product is positive when both counts are positive. If either is zero, nothing is
			// read and the card is checked in, because Error stays 0.
			if (tcx.ChemFate.ClassCount * tcx.NSXD > 0)
			{
				// Runs before any of the per-sediment arrays below are indexed by gi.
				tcx.ChemFate.ResizeArrays();
				for (int p = 0; p < tcx.ChemFate.ClassCount; p++)
				{
					var tc = tcx.ChemFate.Classes[p];

					if (tcx.NSED > 0)
					{
						// Cohesive lines fill slots 0 to NSED-1.
						for (int t = 0; t < tcx.NSED; t++)
						{
							gi = t;
							curLine = ctx.Lines[++ctx.Index];
							Count = InputUtilities.ParseDataLine(curLine, out Items, out comment, true);

							try
							{
								// Two layouts are accepted. With 8 or more fields, the WC
								// coefficient is field 3, the exponent field 4 and the bed
								// coefficient field 6, and field 5 is skipped. With 6 or 7 fields,
								// the order follows the header: exponent 3, WC coefficient 4, bed
								// 5. Example: "1 1 0 0.5 2.0 3.0" gives WcOption 0, Exponent 0.5,
								// WcCoefficient 2.0 and BedCoefficient 3.0.
								if (Count >= 8)
								{
									tc.NSEDN[gi] = Parse.ParseInt(Items[1], tc.NSEDN[gi]);
									// WcOption holds a single value per class, so each sediment
									// line overwrites it and the last line read wins.
									tc.Partitioning.SedimentBased.WcOption = Parse.ParseInt(Items[2], tc.Partitioning.SedimentBased.WcOption);
									tc.Partitioning.SedimentBased.WcCoefficient[gi] = Parse.ParseFltSafe(Items[3]);
									tc.Partitioning.SedimentBased.Exponent[gi] = Parse.ParseFltSafe(Items[4]);
									tc.Partitioning.SedimentBased.BedCoefficient[gi] = Parse.ParseFltSafe(Items[6]);
								}
								else
								if (Count >= 6)
								{
									tc.NSEDN[gi] = Parse.ParseInt(Items[1], tc.NSEDN[gi]);
									tc.Partitioning.SedimentBased.WcOption = Parse.ParseInt(Items[2], tc.Partitioning.SedimentBased.WcOption);
									tc.Partitioning.SedimentBased.Exponent[gi] = Parse.ParseFltSafe(Items[3]);
									tc.Partitioning.SedimentBased.WcCoefficient[gi] = Parse.ParseFltSafe(Items[4]);
									tc.Partitioning.SedimentBased.BedCoefficient[gi] = Parse.ParseFltSafe(Items[5]);
								}
								else
								{
									// Too few fields is logged with code 2, while an exception
									// during parsing is logged with code 1.
									Error++;
									InputMaster.AddToErrorLog(ctx.CardId, p + 1, 2);
								}
							}
							catch
							{
								Error++;
								InputMaster.AddToErrorLog(ctx.CardId, p + 1, 1);
							}

						}
					}

					if (tcx.NSND > 0)
					{
						for (int t = 0; t < tcx.NSND; t++)
						{
							// Noncohesive slots follow the cohesive ones. For example, with NSED=2
							// and NSND=3, t runs 0..2 and gi runs 2..4.
							gi = t + tcx.NSED;
							curLine = ctx.Lines[++ctx.Index];
							Count = InputUtilities.ParseDataLine(curLine, out Items, out comment, true);

							try
							{
								if (Count >= 8)
								{
									tc.NSEDN[gi] = Parse.ParseInt(Items[1], tc.NSEDN[gi]);
									tc.Partitioning.SedimentBased.WcOption = Parse.ParseInt(Items[2], tc.Partitioning.SedimentBased.WcOption);
									tc.Partitioning.SedimentBased.WcCoefficient[gi] = Parse.ParseFltSafe(Items[3]);
									tc.Partitioning.SedimentBased.Exponent[gi] = Parse.ParseFltSafe(Items[4]);
									tc.Partitioning.SedimentBased.BedCoefficient[gi] = Parse.ParseFltSafe(Items[6]);
								}
								else
								if (Count >= 6)
								{
									tc.NSEDN[gi] = Parse.ParseInt(Items[1], tc.NSEDN[gi]);
									tc.Partitioning.SedimentBased.WcOption = Parse.ParseInt(Items[2], tc.Partitioning.SedimentBased.WcOption);
									tc.Partitioning.SedimentBased.Exponent[gi] = Parse.ParseFltSafe(Items[3]);
									tc.Partitioning.SedimentBased.WcCoefficient[gi] = Parse.ParseFltSafe(Items[4]);
									tc.Partitioning.SedimentBased.BedCoefficient[gi] = Parse.ParseFltSafe(Items[5]);
								}
								else
								{
									Error++;
									InputMaster.AddToErrorLog(ctx.CardId, p + 1, 2);
								}
							}
							catch
							{
								Error++;
								InputMaster.AddToErrorLog(ctx.CardId, p + 1, 1);
							}
						}
					}

				}

				// The flags are recomputed from the coefficients just read, and only when chem
				// fate is enabled; otherwise they keep their earlier values.
				if (tcx.ChemFate.Enabled)
				{
					tcx.ChemFate.IsVarParB = tcx.ChemFate.CheckVariableBedPartitioning(true, tcx.NSXD);
					tcx.ChemFate.IsVarParW = tcx.ChemFate.CheckVariableWCPartitioning(true, tcx.NSXD);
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
				int iw = 9, gi = 0;
				string frmI = MasterWrite.FormatInt(iw);
				string frmD = MasterWrite.FormatExpG(iw);
				// A -1 sign makes every written WC coefficient negative when IsVarParW is set.
				// ModSign2 does the same for bed coefficients when IsVarParB is set.
				float ModSign = 1;
				if (fate.IsVarParW) ModSign = -1;
				float ModSign2 = 1;
				if (fate.IsVarParB) ModSign2 = -1;

				for (int p = 0; p < fate.Classes.Count; p++)
				{
					var tc = fate.Classes[p];
					for (int t = 0; t < tcx.NSED; t++)
					{
						gi = t;
						writer.Write(MasterWrite.formatIndent + frmI, tc.NTOXN);
						// The 1-based slot number is written as NS; the stored NSEDN value is not
						// used.
						writer.Write(frmI, gi + 1);
						writer.Write(frmI, tc.Partitioning.SedimentBased.WcOption);
						writer.Write(frmD, tc.Partitioning.SedimentBased.Exponent[gi]);
						// A zero coefficient would stay zero after negation and lose its sign
						// marker, so the model value itself is set to 1e-9 first. Example: with
						// IsVarParW set, a stored 0 becomes 1e-9 and is written as -1e-9.
						if (fate.IsVarParW && tc.Partitioning.SedimentBased.WcCoefficient[gi] == 0) tc.Partitioning.SedimentBased.WcCoefficient[gi] = .000000001f;
						if (fate.IsVarParB && tc.Partitioning.SedimentBased.BedCoefficient[gi] == 0) tc.Partitioning.SedimentBased.BedCoefficient[gi] = .000000001f;
						writer.Write(frmD, ModSign * tc.Partitioning.SedimentBased.WcCoefficient[gi]);
						writer.Write(frmD, ModSign2 * tc.Partitioning.SedimentBased.BedCoefficient[gi]);
						// The "! name" comment is written even when the name is empty, unlike C44.
						writer.Write(" ! {0}", tc.Name);
						writer.WriteLine();
					}

					for (int t = 0; t < tcx.NSND; t++)
					{
						// Same slot offset as on read, so Write and Read agree on where
						// noncohesive values live.
						gi = t + tcx.NSED;
						writer.Write(MasterWrite.formatIndent + frmI, tc.NTOXN);
						writer.Write(frmI, gi + 1);
						writer.Write(frmI, tc.Partitioning.SedimentBased.WcOption);
						writer.Write(frmD, tc.Partitioning.SedimentBased.Exponent[gi]);
						if (fate.IsVarParW && tc.Partitioning.SedimentBased.WcCoefficient[gi] == 0) tc.Partitioning.SedimentBased.WcCoefficient[gi] = .000000001f;
						if (fate.IsVarParB && tc.Partitioning.SedimentBased.BedCoefficient[gi] == 0) tc.Partitioning.SedimentBased.BedCoefficient[gi] = .000000001f;
						writer.Write(frmD, ModSign * tc.Partitioning.SedimentBased.WcCoefficient[gi]);
						writer.Write(frmD, ModSign2 * tc.Partitioning.SedimentBased.BedCoefficient[gi]);
						writer.Write(" ! {0}", tc.Name);
						writer.WriteLine();
					}
				}
			}
		}

		#endregion
	}
}
