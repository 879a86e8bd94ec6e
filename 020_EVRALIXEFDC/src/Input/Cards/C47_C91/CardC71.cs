/*
 * Reads and writes the C71 residual scalar contouring card, which has seven data lines, one per
 * constituent in the order SAL, TEM, DYE, SFL, TOX, SED, SND. The first two values on each line go
 * to the ISSPH and NPSPH arrays on model.Dummy at that line's index. The last two go to the
 * matching entry of the residual-transport scalar contour list. Read also sets sediment-bed output
 * defaults when no C71A card appears anywhere in the input.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    public class CardC71:EfdcCard
    {
        public override string CardId { get => "C71"; }
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C71 CONTROLS FOR HORIZONTAL PLANE SCALAR FIELD CONTOURING - RESIDUAL ONLY");
            sw.WriteLine("*");
            sw.WriteLine("*  ISSPH:    NOT USED");
            sw.WriteLine("*");
            sw.WriteLine("*  NPSPH:    NOT USED");
            sw.WriteLine("*  ISRSPH: 1 TO WRITE FILE FOR RESIDUAL SCALAR VARIABLE IN HORIZONTAL PLANE");
            sw.WriteLine("*");
            sw.WriteLine("*  ISPHXY: 0 DOES NOT WRITE I,J,X,Y IN ***CNH.OUT AND R***CNH.OUT FILES (RESIDUAL ONLY)");
            sw.WriteLine("*          1 WRITES I,J ONLY IN ***CNH.OUT AND R***CNH.OUT FILES (RESIDUAL ONLY)");
            sw.WriteLine("*          2 WRITES I,J,X,Y  IN ***CNH.OUT AND R***CNH.OUT FILES (RESIDUAL ONLY)");
            sw.WriteLine("*");
            sw.WriteLine("*  DATA LINE REPEATS 7 TIMES FOR SAL,TEM,DYE,SFL,TOX,SED,SND");
            sw.WriteLine("*");
            sw.WriteLine("C71   ISSPH   NPSPH  ISRSPH  ISPHXY");
            return sw.ToString();
        }

        /// <summary>
        /// Advances ctx.Index once per data line, so the method ends with ctx.Index on the seventh
        /// data line.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            string line = ctx.Lines[ctx.Index];
            int error = 0;
            // All input lines are searched, not just the lines after this card, so a C71A card
            // anywhere in the input suppresses the defaults below.
            var c71A = ctx.Lines.Where(x => x.Contains("C71A")).FirstOrDefault();
            if (c71A == null)
            {
                // When C71A is absent, the frequency is 1 only if sediment is on and KB is greater
                // than 1; otherwise it is 0.
                if (model.IsSedimentOn && model.KB > 1) model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 1;
                else model.JsonInputData.Linkages.Explorer.SedimentBedFrequency = 0;

                // NPBPH is also fixed at 1 in that case; when C71A is present, its own Read
                // supplies NPBPH instead.
                model.Dummy.NPBPH = 1;
            }

            var scalarContours = model.JsonInputData.Linkages.ResidualTransport.ScalarContours;
            for (int i = 0; i < 7; i++)
            {
                ctx.Index++;
                int n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out var data, out _, true);

                // Each line needs at least four values; a shorter line is logged with code 1 and
                // its entries keep their previous values.
                if (n > 3)
                {
                    try
                    {
                        var contour = scalarContours.At(i);
                        model.Dummy.ISSPH[i] = Parse.ParseInt(data[0], model.Dummy.ISSPH[i]);
                        model.Dummy.NPSPH[i] = Parse.ParseInt(data[1], model.Dummy.NPSPH[i]);
                        contour.Write = Parse.ParseInt(data[2], contour.Write);
                       
                        contour.Format = Parse.ParseInt(data[3], contour.Format);

                        // NPSPH is held to a minimum of 1, so an entry of 0 or below becomes 1.
                        if (model.Dummy.NPSPH[i] < 1) model.Dummy.NPSPH[i] = 1;
                    }
                    catch
                    {
                        error++;
                        InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
                    }
                }
                else
                {
                    error++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
                }

                // Sits inside the loop, so a check-in is recorded after each line until the first
                // error, and never again once error is nonzero.
                if (error == 0) InputMaster.AddToCheckin(ctx.CardId);
            }
        }

        public override void Write(CardWriteContext ctx)
        {
            var sw = ctx.Writer;
            var model = ctx.Model;
            int numSp = 7;
            string fs = MasterWrite.FormatInt(numSp);
            string[] sname = new string[] { "TURB", "SAL ", "TEM ", "DYE ", "SFL ", "TOX ", "SED ", "SND ", "CWQ " };

            // Write changes model state before writing: an enabled high-frequency domain forces
            // ISPPH to 100, and any nonzero ISPPH replaces the SFL entry NPSPH[3] with the
            // linkage's NPPPH value.
            if (model.JsonInputData.Linkages.Explorer.HighFrequency.Domain.Enable) model.Linkage.ISPPH = 100;
            if (model.Linkage.ISPPH != 0) model.Dummy.NPSPH[3] = model.Linkage.GetNPPPH();

            var scalarContours = model.JsonInputData.Linkages.ResidualTransport.ScalarContours;
            for (int i = 0; i < 7; i++)
            {
                var contour = scalarContours.At(i);
                sw.Write(MasterWrite.formatIndent + fs, model.Dummy.ISSPH[i]);
                sw.Write(fs, model.Dummy.NPSPH[i]);
                sw.Write(fs, contour.Write);
                sw.Write(fs, contour.Format);
                // sname is offset by one, so rows 0 to 6 are labelled SAL through SND, and TURB
                // and CWQ are never written; for i = 3 the label is sname[4], "SFL ".
                sw.WriteLine(" ! {0}", sname[i + 1]);
            }
        }
    }
}
