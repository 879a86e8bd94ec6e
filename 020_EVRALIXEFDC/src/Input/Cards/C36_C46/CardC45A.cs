/*
 * Reads and writes the C45A card, a single line of organic carbon options shared by all chemical
 * classes. It holds four integer flags choosing how DOC and POC are supplied in the water column
 * and the bed, then the four matching constant concentrations. The fields map to DocWater,
 * PocWater, DocBed and PocBed in that order, both on read and on write. Nothing is read or written
 * when there are no chemical classes.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.ChemFate;

namespace EVRALIX.EFDC.Input.Cards.C36_C46
{
	public class CardC45A : EfdcCard
	{
		public override string CardId
		{
			get { return "C45A"; }
		}

		#region Methods

		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();
			writer.WriteLine(strSeparator);
			writer.WriteLine("C45A TOXIC CONTAMINANT  NON-SEDIMENT BASED ORGANIC CARBON (OC) INTERACTION PARAMETERS (ISTOC=1)");
			writer.WriteLine("*");
			writer.WriteLine("* ISTDOCW: 0 CONSTANT DOC IN WATER COLUMN OF STDOCWC (DEFAULT=0.)");
			writer.WriteLine("*          1 TIME CONSTANT, SPATIALLY VARYING DOC IN WATER COLUMN FROM docw.inp");
			writer.WriteLine("* ISTPOCW: 0 CONSTANT POC IN WATER COLUMN OF STPOCWC (DEFAULT=0.)");
			writer.WriteLine("*          1 TIME CONSTANT, SPATIALLY VARYING POC IN WATER COLUMN FROM pocw.inp");
			writer.WriteLine("*          2 TIME CONSTANT, FPOC IN WATER COLUMN, SEE C45C");
			writer.WriteLine("*          3 TIME CONSTANT, SPATIALLY VARYING FPOC IN WATER COLUMN FORM fpocw.inp");
			writer.WriteLine("*          4 FUNCTIONAL SPECIFICATION OF TIME AND SPATIALLY VARYING");
			writer.WriteLine("*              FPOC IN WATER COLUMN");
			writer.WriteLine("* ISTDOCB: 0 CONSTANT DOC IN BED OF STDOCBC (DEFAULT=0.)");
			writer.WriteLine("*          1 TIME CONSTANT, SPATIALLY VARYING DOC IN BED FROM docb.inp");
			writer.WriteLine("* ISTPOCB: 0 CONSTANT POC IN BED OF STPOCBC (DEFAULT=0.)");
			writer.WriteLine("*          1 TIME CONSTANT, SPATIALLY VARYING POC IN BED FROM pocb.inp");
			writer.WriteLine("*          2 TIME CONSTANT, FPOC IN BED, SEE C45D");
			writer.WriteLine("*          3 TIME CONSTANT, SPATIALLY VARYING FPOC IN BED FROM fpocb.inp");
			writer.WriteLine("*          4 FUNCTIONAL SPECIFICATION OF TIME AND SPATIALLY VARYING");
			writer.WriteLine("*              FPOC IN BED, REQUIRES CODE MODIFICATION FOR EACH APPLICATION (ADVANCED)");
			writer.WriteLine("* STDOCWC:   CONSTANT WATER COLUMN DOC (ISTDOCW=0)");
			writer.WriteLine("* STPOCWC:   CONSTANT WATER COLUMN POC (ISTPOCW=0)");
			writer.WriteLine("* STDOCBC:   CONSTANT BED DOC (ISTDOCB=0)");
			writer.WriteLine("* STPOCBC:   CONSTANT BED POC (ISTPOCB=0)");
			writer.WriteLine("*");
			writer.WriteLine("C45A  ISTDOCW   ISTPOCW   ISTDOCB   ISTPOCB   STDOCWC   STPOCWC   STDOCBC   STPOCBC");
			return writer.ToString();
		}

		public override void Read(CardReadContext ctx)
		{
			var tcx = ctx.Model;
			string[] Items;
			string comment = "", curLine;
			int Error = 0;
			var thisLine = ctx.Lines[ctx.Index];

			// Only read card if chem fate is active
			if (tcx.ChemFate.ClassCount > 0)
			{
				// Moves ctx.Index onto the single data line.
				curLine = ctx.Lines[++ctx.Index];
				int Count = InputUtilities.ParseDataLine(curLine, out Items, out comment, true);
				// All eight fields must be present. A shorter line is not read at all and is
				// logged with code 1.
				if (Count >= 8)
				{
					try
					{
						var thisObj = tcx.ChemFate.ControlData.OrganicCarbonOptions;
						// Fields 0-3 are the flags and fields 4-7 the constants, with both groups
						// in the order DocWater, PocWater, DocBed, PocBed.
						thisObj.DocWater.Icflag = Parse.ParseInt(Items[0], thisObj.DocWater.Icflag);
						thisObj.PocWater.Icflag = Parse.ParseInt(Items[1], thisObj.PocWater.Icflag);
						thisObj.DocBed.Icflag = Parse.ParseInt(Items[2], thisObj.DocBed.Icflag);
						thisObj.PocBed.Icflag = Parse.ParseInt(Items[3], thisObj.PocBed.Icflag);

						thisObj.DocWater.IcConstant = Parse.ParseFltSafe(Items[4], thisObj.DocWater.IcConstant);
						thisObj.PocWater.IcConstant = Parse.ParseFltSafe(Items[5], thisObj.PocWater.IcConstant);
						thisObj.DocBed.IcConstant = Parse.ParseFltSafe(Items[6], thisObj.DocBed.IcConstant);
						thisObj.PocBed.IcConstant = Parse.ParseFltSafe(Items[7], thisObj.PocBed.IcConstant);

						InputMaster.AddToCheckin(ctx.CardId);
					}
					catch (Exception)
					{
						// A parse exception after some fields were already assigned leaves those
						// earlier values in place and logs code 2.
						Error++;
						InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
					}
				}
				else
				{
					Error++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
				}
			}

			// With no chemical classes, the card is checked in without consuming a line.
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
				int iw = 9;
				string frmI = MasterWrite.FormatInt(iw);
				string frmD = MasterWrite.FormatExpG(iw);
				// The same OrganicCarbonOptions object Read fills, so values round-trip in the
				// same field order.
				var loadObj = fate.ControlData.OrganicCarbonOptions;
				// The four flags are written as 9-wide integers, in the same order Read expects in
				// fields 0-3.
				writer.Write(MasterWrite.formatIndent + frmI, loadObj.DocWater.Icflag);
				writer.Write(frmI, loadObj.PocWater.Icflag);
				writer.Write(frmI, loadObj.DocBed.Icflag);
				writer.Write(frmI, loadObj.PocBed.Icflag);

				// The constants use the exponent-G format, matching the fields 4-7 that Read
				// parses as floats.
				writer.Write(frmD, loadObj.DocWater.IcConstant);
				writer.Write(frmD, loadObj.PocWater.IcConstant);
				writer.Write(frmD, loadObj.DocBed.IcConstant);
				writer.Write(frmD, loadObj.PocBed.IcConstant);

				writer.WriteLine();
			}
		}

		#endregion
	}
}
