/*
 * Reads one line of three floats and writes the same RI, RJ, RK triple into every slot below
 * model.NPD of the arrays that ReadCard_C67 sized, so ReadCard_C67 has to run first.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using EVRALIX.Common;
using MIKE.DHI.Operations;
namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable{
		public static void ReadCard_C68(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];
			//Card 68
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 2) {
				try {

					// For example, with model.NPD of 3 and the values 1.5 2.5 1, RI becomes
					// {1.5,1.5,1.5}, RJ becomes {2.5,2.5,2.5} and RK becomes {1,1,1}.
					for (int i = 0;i< model.NPD;i++) {
						model.LPTModule.RI[i] = Utilities.ParseFltSafe(strValues[0], model.LPTModule.RI[i]);
						model.LPTModule.RJ[i] = Utilities.ParseFltSafe(strValues[1], model.LPTModule.RJ[i]);
						model.LPTModule.RK[i] = Utilities.ParseFltSafe(strValues[2], model.LPTModule.RK[i]);
					}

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
