/*
 * Reads and writes the C70 dump-file control card, moving its values between one data line and
 * fields on model.Dummy. GetHeader builds the comment block and column header that come before the
 * data line. Read expects ctx.Index on the card's header line, uses that line's text to choose
 * between an eleven-value and a ten-value layout, and leaves ctx.Index on the data line. Write
 * always emits the ten-value layout in header order.
 */
using System;
using System.Linq;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    public class CardC70:EfdcCard
    {
        public override string CardId { get => "C70"; }
        /// <summary>
        /// Builds the comment block and column line as one string; the column line lists ten names
        /// in the same order that Write emits values.
        /// </summary>
        public override string GetHeader(Model model, Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C70 CONTROLS FOR WRITING ASCII OR BINARY DUMP FILES");
            sw.WriteLine("*");
            sw.WriteLine("*  ISDUMP: GREATER THAN 0 TO ACTIVATE");
            sw.WriteLine("*          1 SCALED ASCII INTEGER (0<VAL<65535)");
            sw.WriteLine("*          2 SCALED 16BIT BINARY INTEGER (0<VAL<65535) OR (-32768<VAL<32767)");
            sw.WriteLine("*          3 UNSCALED ASCII FLOATING POINT");
            sw.WriteLine("*          4 UNSCALED BINARY FLOATING POINT");
            sw.WriteLine("*  ISADMP: GREATER THAN 0 TO APPEND EXISTING DUMP FILES");
            sw.WriteLine("*  NSDUMP: NUMBER OF TIME STEPS BETWEEN DUMPS");
            sw.WriteLine("*  TSDUMP: STARTING TIME FOR DUMPS - DAYS (NO DUMPS BEFORE THIS TIME)");
            sw.WriteLine("*  TEDUMP: ENDING TIME FOR DUMPS - DAYS (NO DUMPS AFTER THIS TIME)");
            sw.WriteLine("*  ISDMPP: GREATER THAN 0 FOR WATER SURFACE ELEVATION DUMP");
            sw.WriteLine("*  ISDMPU: GREATER THAN 0 FOR HORIZONTAL VELOCITY DUMP");
            sw.WriteLine("*  ISDMPW: GREATER THAN 0 FOR VERTICAL VELOCITY DUMP");
            sw.WriteLine("*  ISDMPT: GREATER THAN 0 FOR TRANSPORTED VARIABLE DUMPS");
            sw.WriteLine("*  IADJDMP: 0 FOR SCALED BINARY INTEGERS (0<VAL<65535)");
            sw.WriteLine("*           -32768 FOR SCALED BINARY INTEGERS (-32768<VAL<32767)");
            sw.WriteLine("*");
            sw.WriteLine("C70  ISDUMP  ISADMP  NSDUMP  TSDUMP  TEDUMP  ISDMPP  ISDMPU  ISDMPW  ISDMPT IADJDMP");
            return sw.ToString();
        }

        /// <summary>
        /// Parses one data line into model.Dummy and records a check-in for the card only when no
        /// exception was raised while the fields were assigned.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            // The header line is kept because its text decides which column layout is used below.
            string line = ctx.Lines[ctx.Index];
            int error = 0;
            ctx.Index++;
            // The returned count n is not checked here; a line with too few values makes one of
            // the indexes below throw, and the catch logs that as code 2.
            int n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out var data, out _, true);
            try
            {
                // A header that names ISDMPQ marks the eleven-column layout, with ISDMPQ at index
                // 9 and IADJDMP moved to index 10. For example, under such a header the data line
                // "1 0 10 0.0 365.0 1 1 0 1 0 0" takes ISDMPQ from its tenth value.
                if(line.Contains("ISDMPQ"))
                {
                    model.Dummy.ISDUMP = Parse.ParseInt(data[0], model.Dummy.ISDUMP);
                    model.Dummy.ISADMP = Parse.ParseInt(data[1], model.Dummy.ISADMP);
                    model.Dummy.NSDUMP = Parse.ParseInt(data[2], model.Dummy.NSDUMP);
                    // TSDUMP and TEDUMP are day values parsed as doubles; the other values are
                    // integers.
                    model.Dummy.TSDUMP = Parse.ParseDblSafe(data[3], model.Dummy.TSDUMP);
                    model.Dummy.TEDUMP = Parse.ParseDblSafe(data[4], model.Dummy.TEDUMP);
                    model.Dummy.ISDMPP = Parse.ParseInt(data[5], model.Dummy.ISDMPP);
                    model.Dummy.ISDMPU = Parse.ParseInt(data[6], model.Dummy.ISDMPU);
                    model.Dummy.ISDMPW = Parse.ParseInt(data[7], model.Dummy.ISDMPW);
                    model.Dummy.ISDMPT = Parse.ParseInt(data[8], model.Dummy.ISDMPT);
                    model.Dummy.ISDMPQ = Parse.ParseInt(data[9], model.Dummy.ISDMPQ);
                    model.Dummy.IADJDMP = Parse.ParseInt(data[10], model.Dummy.IADJDMP);
                }
                else
                {
                    // Without ISDMPQ in the header, the tenth value is IADJDMP and ISDMPQ keeps
                    // whatever value it held before.
                    model.Dummy.ISDUMP = Parse.ParseInt(data[0], model.Dummy.ISDUMP);
                    model.Dummy.ISADMP = Parse.ParseInt(data[1], model.Dummy.ISADMP);
                    model.Dummy.NSDUMP = Parse.ParseInt(data[2], model.Dummy.NSDUMP);
                    model.Dummy.TSDUMP = Parse.ParseDblSafe(data[3], model.Dummy.TSDUMP);
                    model.Dummy.TEDUMP = Parse.ParseDblSafe(data[4], model.Dummy.TEDUMP);
                    model.Dummy.ISDMPP = Parse.ParseInt(data[5], model.Dummy.ISDMPP);
                    model.Dummy.ISDMPU = Parse.ParseInt(data[6], model.Dummy.ISDMPU);
                    model.Dummy.ISDMPW = Parse.ParseInt(data[7], model.Dummy.ISDMPW);
                    model.Dummy.ISDMPT = Parse.ParseInt(data[8], model.Dummy.ISDMPT);
                    model.Dummy.IADJDMP = Parse.ParseInt(data[9], model.Dummy.IADJDMP);
                }
            }
            catch
            {
                // Any failure stops further assignments, so fields before the failing index keep
                // their new values and fields after it keep their old ones.
                error++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 2);
            }

            // Check-in is recorded only when the whole try block completed.
            if (error == 0) InputMaster.AddToCheckin(ctx.CardId);
        }

        public override void Write(CardWriteContext ctx)
        {
            var sw = ctx.Writer;
            var model = ctx.Model;
            // Every column is seven characters wide: integers use the FormatInt pattern and the
            // two time limits use the FormatExpG pattern.
            int numSp = 7;
            string fs = MasterWrite.FormatInt(numSp);
            string fe = MasterWrite.FormatExpG(numSp);
            // Only the first value carries the indent prefix; the others follow with the bare
            // column format.
            sw.Write(MasterWrite.formatIndent + fs, model.Dummy.ISDUMP);
            sw.Write(fs, model.Dummy.ISADMP);
            sw.Write(fs, model.Dummy.NSDUMP);
            sw.Write(fe, model.Dummy.TSDUMP);
            sw.Write(fe, model.Dummy.TEDUMP);
            sw.Write(fs, model.Dummy.ISDMPP);
            sw.Write(fs, model.Dummy.ISDMPU);
            sw.Write(fs, model.Dummy.ISDMPW);
            sw.Write(fs, model.Dummy.ISDMPT);
            sw.Write(fs, model.Dummy.IADJDMP);
            sw.WriteLine();
        }
    }
}
