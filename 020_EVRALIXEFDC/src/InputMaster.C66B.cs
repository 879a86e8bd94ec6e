/*
 * Reads NLCDA consecutive data lines after the card header, one per entry, into the parallel
 * arrays ITPCDA through NSN of model.Dummy at the same index. idx is incremented before each read,
 * so on entry it points at the header line and on return it points at the last line consumed. A
 * bad line is logged and counted, but the loop goes on, so later entries are still filled and idx
 * still advances by NLCDA.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using EVRALIX.Common;
using MIKE.DHI.Operations;
namespace EVRALIX.EFDC
{
    public partial class InputMaster : IDisposable{
		public static void ReadCard_C66B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 66B
			for (int icd = 0; icd < model.Dummy.NLCDA; icd++) {
				int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
				// Each line needs at least 12 values; a shorter line is logged with code 1,1 and
				// its entry keeps its earlier contents.
				if (ilen > 11) {
					try {
						model.Dummy.ITPCDA[icd] = Utilities.ParseInt(strValues[0], model.Dummy.ITPCDA[icd]);
						model.Dummy.ICDA[icd] = Utilities.ParseInt(strValues[1], model.Dummy.ICDA[icd]);
						model.Dummy.JCDA[icd] = Utilities.ParseInt(strValues[2], model.Dummy.JCDA[icd]);
						model.Dummy.ICCDA[icd] = Utilities.ParseInt(strValues[3], model.Dummy.ICCDA[icd]);
						model.Dummy.JCCDA[icd] = Utilities.ParseInt(strValues[4], model.Dummy.JCCDA[icd]);
						// The GVC layout inserts IDIRCDA at column 5 and shifts NS through NSN one
						// column right, so it reads through column 12; the other layout ends with
						// NSN at column 11.
						if (model.IsEFDC_GVC) {
							model.Dummy.IDIRCDA[icd] = Utilities.ParseInt(strValues[5], model.Dummy.IDIRCDA[icd]);
							model.Dummy.NS[icd] = Utilities.ParseInt(strValues[6], model.Dummy.NS[icd]);
							model.Dummy.NT[icd] = Utilities.ParseInt(strValues[7], model.Dummy.NT[icd]);
							model.Dummy.ND[icd] = Utilities.ParseInt(strValues[8], model.Dummy.ND[icd]);
							model.Dummy.NSF[icd] = Utilities.ParseInt(strValues[9], model.Dummy.NSF[icd]);
							model.Dummy.NTX[icd] = Utilities.ParseInt(strValues[10], model.Dummy.NTX[icd]);
							model.Dummy.NSD[icd] = Utilities.ParseInt(strValues[11], model.Dummy.NSD[icd]);
							model.Dummy.NSN[icd] = Utilities.ParseInt(strValues[12], model.Dummy.NSN[icd]);
						} else {
							model.Dummy.NS[icd] = Utilities.ParseInt(strValues[5], model.Dummy.NS[icd]);
							model.Dummy.NT[icd] = Utilities.ParseInt(strValues[6], model.Dummy.NT[icd]);
							model.Dummy.ND[icd] = Utilities.ParseInt(strValues[7], model.Dummy.ND[icd]);
							model.Dummy.NSF[icd] = Utilities.ParseInt(strValues[8], model.Dummy.NSF[icd]);
							model.Dummy.NTX[icd] = Utilities.ParseInt(strValues[9], model.Dummy.NTX[icd]);
							model.Dummy.NSD[icd] = Utilities.ParseInt(strValues[10], model.Dummy.NSD[icd]);
							model.Dummy.NSN[icd] = Utilities.ParseInt(strValues[11], model.Dummy.NSN[icd]);
						}


					} catch {
						iErrCt++;
						AddToErrorLog(CardNo, 1, 2, diag);
					}
				} else {
					iErrCt++;
					AddToErrorLog(CardNo, 1, 1, diag);
				}

				// This sits inside the loop, so the card is checked in after each line as long as
				// no error has occurred; once one error occurs, no later line checks it in.
				if (iErrCt == 0) AddToCheckin(CardNo);

			}

		}
	}
}
