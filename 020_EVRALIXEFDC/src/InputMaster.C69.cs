/*
 * Reads one data line of six doubles into CDLON1..3 and CDLAT1..3 of model.Dummy. It logs code 1,1
 * when the line has fewer than six values and code 1,2 on a parsing exception, and it checks in
 * the card only when neither happens.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using EVRALIX.Common;
using MIKE.DHI.Operations;
namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable{

		public static void ReadCard_C69(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];
			//Card 69
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 5) {
				try {
					// Each ParseDblSafe call receives the field's current value as its fallback
					// argument.
					model.Dummy.CDLON1 = Utilities.ParseDblSafe(strValues[0], model.Dummy.CDLON1);
					model.Dummy.CDLON2 = Utilities.ParseDblSafe(strValues[1], model.Dummy.CDLON2);
					model.Dummy.CDLON3 = Utilities.ParseDblSafe(strValues[2], model.Dummy.CDLON3);
					model.Dummy.CDLAT1 = Utilities.ParseDblSafe(strValues[3], model.Dummy.CDLAT1);
					model.Dummy.CDLAT2 = Utilities.ParseDblSafe(strValues[4], model.Dummy.CDLAT2);
					model.Dummy.CDLAT3 = Utilities.ParseDblSafe(strValues[5], model.Dummy.CDLAT3);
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
