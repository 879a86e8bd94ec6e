/*
 * Reads the dump-control line into model.Dummy and picks one of two column layouts by whether the
 * card header line contains the text ISDMPQ. Unlike most cards here, it does no length check
 * first: a line too short for the chosen layout throws at the first missing column and is logged
 * with code 1,2. The fields assigned before that column keep their new values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using EVRALIX.Common;
using MIKE.DHI.Operations;
namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable{
		//Card 70

		public static void ReadCard_C70(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];
			// idx moves from the header to the data line, while currentLine still holds the header
			// that is used to detect the layout.
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			try {
				// A header that contains ISDMPQ means eleven values, with ISDMPQ at column 9 and
				// IADJDMP at column 10.
				if (currentLine.Contains("ISDMPQ")) {
					model.Dummy.ISDUMP = Utilities.ParseInt(strValues[0], model.Dummy.ISDUMP);
					model.Dummy.ISADMP = Utilities.ParseInt(strValues[1], model.Dummy.ISADMP);
					model.Dummy.NSDUMP = Utilities.ParseInt(strValues[2], model.Dummy.NSDUMP);
					model.Dummy.TSDUMP = Utilities.ParseDblSafe(strValues[3], model.Dummy.TSDUMP);
					model.Dummy.TEDUMP = Utilities.ParseDblSafe(strValues[4], model.Dummy.TEDUMP);
					model.Dummy.ISDMPP = Utilities.ParseInt(strValues[5], model.Dummy.ISDMPP);
					model.Dummy.ISDMPU = Utilities.ParseInt(strValues[6], model.Dummy.ISDMPU);
					model.Dummy.ISDMPW = Utilities.ParseInt(strValues[7], model.Dummy.ISDMPW);
					model.Dummy.ISDMPT = Utilities.ParseInt(strValues[8], model.Dummy.ISDMPT);
					model.Dummy.ISDMPQ = Utilities.ParseInt(strValues[9], model.Dummy.ISDMPQ);
					model.Dummy.IADJDMP = Utilities.ParseInt(strValues[10], model.Dummy.IADJDMP);
				} else {
					// A header without ISDMPQ means ten values: IADJDMP moves to column 9 and
					// ISDMPQ is not assigned, so it keeps its earlier value.
					model.Dummy.ISDUMP = Utilities.ParseInt(strValues[0], model.Dummy.ISDUMP);
					model.Dummy.ISADMP = Utilities.ParseInt(strValues[1], model.Dummy.ISADMP);
					model.Dummy.NSDUMP = Utilities.ParseInt(strValues[2], model.Dummy.NSDUMP);
					model.Dummy.TSDUMP = Utilities.ParseDblSafe(strValues[3], model.Dummy.TSDUMP);
					model.Dummy.TEDUMP = Utilities.ParseDblSafe(strValues[4], model.Dummy.TEDUMP);
					model.Dummy.ISDMPP = Utilities.ParseInt(strValues[5], model.Dummy.ISDMPP);
					model.Dummy.ISDMPU = Utilities.ParseInt(strValues[6], model.Dummy.ISDMPU);
					model.Dummy.ISDMPW = Utilities.ParseInt(strValues[7], model.Dummy.ISDMPW);
					model.Dummy.ISDMPT = Utilities.ParseInt(strValues[8], model.Dummy.ISDMPT);
					model.Dummy.IADJDMP = Utilities.ParseInt(strValues[9], model.Dummy.IADJDMP);
				}
			} catch {
				iErrCt++;
				AddToErrorLog(CardNo, 1, 2, diag);
			}
			if (iErrCt == 0) AddToCheckin(CardNo);

		}

	}
}
