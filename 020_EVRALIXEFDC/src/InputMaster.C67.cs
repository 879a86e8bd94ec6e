/*
 * Reads one data line into a newly created LPTModule, which replaces whatever model.LPTModule
 * held, then sizes its RI/RJ/RK arrays from NPD so that ReadCard_C68 can fill them. Only the first
 * value is required; each later column is read only if the line is long enough, and otherwise the
 * value from the constructor stays.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using EVRALIX.Common;
using MIKE.DHI.Operations;
namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable{
		public static void ReadCard_C67(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];
			//Card 67
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 0) {
				try {
					model.LPTModule = new LPTModule(model);
					model.LPTModule.ISPD = Utilities.ParseInt(strValues[0], model.LPTModule.ISPD);
					// NPD is taken only when column 1 parses to a positive number (fallback 0), so
					// a zero, negative or unparsable count keeps the value LPTModule started with.
					if (ilen > 1 && Utilities.ParseInt(strValues[1], 0) > 0) model.LPTModule.NPD = Utilities.ParseInt(strValues[1], model.LPTModule.NPD);
					if (ilen > 2) model.LPTModule.NPDRT = Utilities.ParseInt(strValues[2], model.LPTModule.NPDRT);
					if (ilen > 3) model.LPTModule.NWPD = Utilities.ParseInt(strValues[3], model.LPTModule.NWPD);
					if (ilen > 4) model.LPTModule.ISLRPD = Utilities.ParseInt(strValues[4], model.LPTModule.ISLRPD);
					if (ilen > 5) model.LPTModule.ILRPD1 = Utilities.ParseInt(strValues[5], model.LPTModule.ILRPD1);
					if (ilen > 6) model.LPTModule.ILRPD2 = Utilities.ParseInt(strValues[6], model.LPTModule.ILRPD2);
					if (ilen > 7) model.LPTModule.JLRPD1 = Utilities.ParseInt(strValues[7], model.LPTModule.JLRPD1);
					if (ilen > 8) model.LPTModule.JLRPD2 = Utilities.ParseInt(strValues[8], model.LPTModule.JLRPD2);
					if (ilen > 9) model.LPTModule.MLRPDRT = Utilities.ParseInt(strValues[9], model.LPTModule.MLRPDRT);
					if (ilen > 10) model.LPTModule.IPLRPD = Utilities.ParseInt(strValues[10], model.LPTModule.IPLRPD);

					// Resizing comes after all fields are read so that it uses the final NPD; an
					// exception earlier in the block skips the resize.
					model.LPTModule.ResizeRIJK(model.LPTModule.NPD);

				} catch {
					iErrCt++;
					AddToErrorLog(CardNo, 1, 2, diag);
				}
			} else {
				iErrCt++;
				AddToErrorLog(CardNo, 1, 1, diag);
			}

			if (iErrCt == 0) AddToCheckin(CardNo);

		}

	}
}
