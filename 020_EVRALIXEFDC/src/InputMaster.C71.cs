/*
 * Reads the output-control cards 71 through 79. Each parse function advances the shared idx from
 * its header line over the data lines it consumes and writes into model.Dummy and model.Linkage.
 * Several cards depend on values set by earlier ones: ReadCard_C72 overwrites entry 3 of the
 * arrays filled by ReadCard_C71, ReadCard_C73 reads the ISPPH that ReadCard_C72 clamps, ISECSPV
 * from ReadCard_C74 sizes ReadCard_C75 and ReadCard_C76, and ISECVPV from ReadCard_C77 sizes
 * ReadCard_C78 and ReadCard_C79, so the order of the calls matters. Most of them log code 1,1 for
 * a short line and 1,2 for a parse exception.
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
		/// <summary>
		/// Reads seven lines, one for each index 0..6 of ISSPH, NPSPH, ISRSPH and ISPHXY, and each
		/// line needs at least four values; a failing line is logged while the remaining lines are
		/// still read.
		/// </summary>
		public static void ReadCard_C71(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			// Searches the whole input, not just this card, for any line that contains C71A. When
			// there is none, the ISBEXP and NPBPH that ReadCard_C71A would parse get defaults
			// here: ISBEXP is 1 only when sediment is on and KB is above 1 (KB of 1 gives 0), and
			// NPBPH is 1.
			string checkForC71A = strLines.Where(x => x.Contains("C71A")).FirstOrDefault();
			if (checkForC71A == null) {
				if (model.IsSedimentOn &&  model.KB >1) model.Linkage.ISBEXP = 1;
				else model.Linkage.ISBEXP = 0;
				model.Dummy.NPBPH = 1;
			}

			//Card 71
			for (int i = 0; i < 7; i++) {
				int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
				if (ilen > 3) {
					try {
						model.Dummy.ISSPH[i] = Utilities.ParseInt(strValues[0], model.Dummy.ISSPH[i]);
						model.Dummy.NPSPH[i] = Utilities.ParseInt(strValues[1], model.Dummy.NPSPH[i]);
						model.Dummy.ISRSPH[i] = Utilities.ParseInt(strValues[2], model.Dummy.ISRSPH[i]);
						model.Dummy.ISPHXY[i] = Utilities.ParseInt(strValues[3], model.Dummy.ISPHXY[i]);
						// This runs after parsing, so a zero or negative entry such as -5 is
						// stored as 1.
						if (model.Dummy.NPSPH[i] < 1) model.Dummy.NPSPH[i] = 1;
					} catch {
						iErrCt++;
						AddToErrorLog(CardNo, 1, 2, diag);
					}
				} else {
					iErrCt++;
					AddToErrorLog(CardNo, 1, 1, diag);
				}

				// The card is checked in after each line as long as no error has occurred, as in
				// the other multi-line cards.
				if (iErrCt == 0) AddToCheckin(CardNo);

			}
		}
		/// <summary>
		/// Reads one line of at least eleven integers. When a C71A line exists, ReadCard_C71 leaves
		/// ISBEXP and NPBPH alone, so columns 1 and 2 here supply them.
		/// </summary>
		public static void ReadCard_C71A(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];


			//Card 71A
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen >10) {
				try {
					model.Dummy.ISBPH = Utilities.ParseInt(strValues[0], model.Dummy.ISBPH);
					model.Linkage.ISBEXP = Utilities.ParseInt(strValues[1], model.Linkage.ISBEXP);
					model.Dummy.NPBPH = Utilities.ParseInt(strValues[2], model.Dummy.NPBPH);
					model.Dummy.ISRBPH = Utilities.ParseInt(strValues[3], model.Dummy.ISRBPH);

					model.Dummy.ISBBDN = Utilities.ParseInt(strValues[4], model.Dummy.ISBBDN);
					model.Dummy.ISBLAY = Utilities.ParseInt(strValues[5], model.Dummy.ISBLAY);
					model.Dummy.ISBPOR = Utilities.ParseInt(strValues[6], model.Dummy.ISBPOR);
					model.Dummy.ISBSED = Utilities.ParseInt(strValues[7], model.Dummy.ISBSED);
					model.Dummy.ISBSND = Utilities.ParseInt(strValues[8], model.Dummy.ISBSND);
					model.Dummy.ISBVDR = Utilities.ParseInt(strValues[9], model.Dummy.ISBVDR);
					model.Dummy.ISBARD = Utilities.ParseInt(strValues[10], model.Dummy.ISBARD);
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

		/// <summary>
		/// Reads one line of at least four values: ISFDCH and NFDCHZ as integers, and HBFDCH and
		/// TFCAVG as doubles. A short line or a parse exception is logged as in the other cards.
		/// </summary>
		public static void ReadCard_C71B(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];


				//Card 71B ISFDCH>0
				int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
				if (ilen >3) {
					try {

						model.Dummy.ISFDCH = Utilities.ParseInt(strValues[0], model.Dummy.ISFDCH);
						model.Dummy.NFDCHZ = Utilities.ParseInt(strValues[1], model.Dummy.NFDCHZ);
						model.Dummy.HBFDCH = Utilities.ParseDblSafe(strValues[2], model.Dummy.HBFDCH);
						model.Dummy.TFCAVG = Utilities.ParseDblSafe(strValues[3], model.Dummy.TFCAVG);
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

		/// <summary>
		/// Reads one line of periodic output settings into model.Linkage, brings ISPPH into the
		/// range 1..5, adjusts the ReadCard_C71 arrays and derives Linkage_Minutes. There is no
		/// length check first, so a missing column throws and is logged with code 1,2.
		/// </summary>
		public static void ReadCard_C72(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 72 (temporal output frequency options) do not modify!
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			try {

				// The four-column layout that includes IPPHXY is used for the TT and GVC variants,
				// for GenEVRALIX 3, or when the header names IPPHXY; otherwise IPPHXY keeps its
				// previous value.
				if (model.IsEFDC_TT || model.IsEFDC_GVC || model.GenEVRALIX == 3 || currentLine.Contains("IPPHXY")) {
					model.Linkage.ISPPH = Utilities.ParseInt(strValues[0], model.Linkage.ISPPH);
					model.Linkage.NPPPH = Utilities.ParseInt(strValues[1], model.Linkage.NPPPH);
					model.Linkage.ISRPPH = Utilities.ParseInt(strValues[2], model.Linkage.ISRPPH);
					model.Linkage.IPPHXY = Utilities.ParseInt(strValues[3], model.Linkage.IPPHXY);
				} else {
					model.Linkage.ISPPH = Utilities.ParseInt(strValues[0], model.Linkage.ISPPH);
					model.Linkage.NPPPH = Utilities.ParseInt(strValues[1], model.Linkage.NPPPH);
					model.Linkage.ISRPPH = Utilities.ParseInt(strValues[2], model.Linkage.ISRPPH);
				}
				// The value 100 is recognised before the range clamp: it turns on UseSnapShots
				// and, being above 5, is then reset to 1 by the next step.
				if (model.Linkage.ISPPH == 100) {
					model.Linkage.UseSnapShots = true;
				}
				if (model.Linkage.ISPPH > 5) model.Linkage.ISPPH = 1;

				// Any value below 1, negatives included, is raised to 1 with a console warning, so
				// after this ISPPH lies in 1..5.
				if (model.Linkage.ISPPH < 1) {
					model.Linkage.ISPPH = 1;
					Console.WriteLine("Warning: ISPPH in C72 card is updated from 0 to 1.");
				}

				// Overwrites entry 3 of the ISPHXY and ISSPH arrays that ReadCard_C71 read, so
				// ReadCard_C71 has to run before this, or its values for that entry would replace
				// these. The case ISPPH 100 also lands here as 1.
				if (model.Linkage.ISPPH == 1 || model.Linkage.IPPHXY == 3){
					model.Dummy.ISPHXY[3] = 3;
					model.Dummy.ISSPH[3] = 1;
				}

				// Linkage_Minutes is TREF divided by NPPPH and then by 60; for example, TREF 86400
				// with NPPPH 24 gives 60. A zero or negative NPPPH skips the division and uses 60
				// minutes.
				if (model.Linkage.NPPPH >0) {
					model.Linkage.Linkage_Minutes = (float)(model.Timing.TREF / model.Linkage.NPPPH /60);
				}
				else {
					model.Linkage.Linkage_Minutes = 60f;
				}
			} catch {
				iErrCt++;
				AddToErrorLog(CardNo, 1, 2, diag);
			}
			if (iErrCt == 0) AddToCheckin(CardNo);

		}

		/// <summary>
		/// Reads the vertical output settings with the same layout choice as ReadCard_C72, keyed
		/// here on IVPHXY in the header, and likewise without a length check.
		/// </summary>
		public static void ReadCard_C73(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 73
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			try {
				if (model.IsEFDC_TT || model.IsEFDC_GVC || model.GenEVRALIX == 3 || currentLine.Contains("IVPHXY")) {
					model.Dummy.ISVPH = Utilities.ParseInt(strValues[0], model.Dummy.ISVPH);
					model.Dummy.NPVPH = Utilities.ParseInt(strValues[1], model.Dummy.NPVPH);
					model.Dummy.ISRVPH = Utilities.ParseInt(strValues[2], model.Dummy.ISRVPH);
					model.Dummy.IVPHXY = Utilities.ParseInt(strValues[3], model.Dummy.IVPHXY);
				} else {
					model.Dummy.ISVPH = Utilities.ParseInt(strValues[0], model.Dummy.ISVPH);
					model.Dummy.NPVPH = Utilities.ParseInt(strValues[1], model.Dummy.NPVPH);
					model.Dummy.ISRVPH = Utilities.ParseInt(strValues[2], model.Dummy.ISRVPH);
				}

				// This depends on the Linkage.ISPPH set by ReadCard_C72. Since that method raises
				// ISPPH to at least 1, the reset to 0 applies only while ISPPH is still 0, for
				// example when ReadCard_C72 threw before its clamp.
				if (model.Linkage.ISPPH == 0 && model.Dummy.ISVPH > 0 && model.Dummy.IVPHXY == 3){
					model.Dummy.ISVPH = 0;
				}
			} catch {
				iErrCt++;
				AddToErrorLog(CardNo, 1, 2, diag);
			}
			if (iErrCt == 0) AddToCheckin(CardNo);

		}

		/// <summary>
		/// Reads seven lines for indices 0..6, each needing at least five values, with columns 1 to
		/// 4 going to the per-index arrays.
		/// </summary>
		public static void ReadCard_C74(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 74 (vertical output profiles)
			for (int k = 0; k < 7; k++) {
				int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
				if (ilen > 4) {
					try {
						model.Dummy.NPSPV[k] = Utilities.ParseInt(strValues[1], model.Dummy.NPSPV[k]);
						model.Dummy.ISSPV[k] = Utilities.ParseInt(strValues[2], model.Dummy.ISSPV[k]);
						model.Dummy.ISRSPV[k] = Utilities.ParseInt(strValues[3], model.Dummy.ISRSPV[k]);
						model.Dummy.ISHPLTV[k] = Utilities.ParseInt(strValues[4], model.Dummy.ISHPLTV[k]);
						if (k == 0) model.Dummy.ISECSPV = Utilities.ParseInt(strValues[0], model.Dummy.ISECSPV);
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
		public static void ReadCard_C75(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 75 (vertical output profiles)
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 2) {
				try {
					// Allocates NIJSPV and SECID with ISECSPV entries. Fresh int and double arrays
					// start at zero, so the fallbacks passed to ParseInt and ParseDblSafe are zero
					// and earlier contents are discarded.
					model.Dummy.NIJSPV = new int[model.Dummy.ISECSPV];
					model.Dummy.SECID = new double[model.Dummy.ISECSPV];
					for (int k = 0; k < model.Dummy.ISECSPV; k++) {
						// The first entry reuses the line already parsed above, and each later
						// entry parses its own line. Only that first line was length-checked, so a
						// short later line throws and is logged with code 1,2. Column 0 is
						// ignored.
						if (k > 0) ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
						model.Dummy.NIJSPV[k] = Utilities.ParseInt(strValues[1], model.Dummy.NIJSPV[k]);
						model.Dummy.SECID[k] = Utilities.ParseDblSafe(strValues[2], model.Dummy.SECID[k]);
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
		/// <summary>
		/// Builds the jagged ISPV and JSPV arrays with ISECSPV rows, sizing row k by NIJSPV[k] from
		/// ReadCard_C75, and reads one line per cell in row order, columns 1 and 2 only.
		/// </summary>
		public static void ReadCard_C76(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 76 (vertical output profiles)
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 2) {
				try {
					model.Dummy.ISPV = new int[model.Dummy.ISECSPV][];
					model.Dummy.JSPV = new int[model.Dummy.ISECSPV][];
					int nRow = 0;
					for (int k = 0; k < model.Dummy.ISECSPV; k++) {
						model.Dummy.ISPV[k] = new int[model.Dummy.NIJSPV[k]];
						model.Dummy.JSPV[k] = new int[model.Dummy.NIJSPV[k]];
						for (int ij = 0; ij < model.Dummy.NIJSPV[k]; ij++) {
							// nRow counts cells across all sections, so only the very first cell
							// reuses the already-parsed line; with NIJSPV {2,3}, it reads 5 lines
							// in total and idx advances by 5.
							if (nRow++ > 0) ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
							model.Dummy.ISPV[k][ij] = Utilities.ParseInt(strValues[1], model.Dummy.ISPV[k][ij]);
							model.Dummy.JSPV[k][ij] = Utilities.ParseInt(strValues[2], model.Dummy.JSPV[k][ij]);
						}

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

		/// <summary>
		/// Reads ISECVPV, the section count for ReadCard_C78 and ReadCard_C79, together with NPVPV,
		/// ISVPV and ISRVPV from one line of at least four values.
		/// </summary>
		public static void ReadCard_C77(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 77 (vertical output profiles)
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 3) {
				try {
					model.Dummy.ISECVPV = Utilities.ParseInt(strValues[0], model.Dummy.ISECVPV);
					model.Dummy.NPVPV = Utilities.ParseInt(strValues[1], model.Dummy.NPVPV);
					model.Dummy.ISVPV = Utilities.ParseInt(strValues[2], model.Dummy.ISVPV);
					model.Dummy.ISRVPV = Utilities.ParseInt(strValues[3], model.Dummy.ISRVPV);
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

		/// <summary>
		/// Follows the same pattern as ReadCard_C75 for the second set of sections: NIJVPV and
		/// ANGVPV are sized by ISECVPV from ReadCard_C77, columns 1 and 2 are read per line, and
		/// the first line is reused.
		/// </summary>
		public static void ReadCard_C78(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 78 (vertical output profiles)
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 2) {
				try {
					model.Dummy.NIJVPV = new int[model.Dummy.ISECVPV];
					model.Dummy.ANGVPV = new double[model.Dummy.ISECVPV];
					for (int k = 0; k < model.Dummy.ISECVPV; k++) {
						if (k > 0) ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
						model.Dummy.NIJVPV[k] = Utilities.ParseInt(strValues[1], model.Dummy.NIJVPV[k]);
						model.Dummy.ANGVPV[k] = Utilities.ParseDblSafe(strValues[2], model.Dummy.ANGVPV[k]);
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
		/// <summary>
		/// Follows the same pattern as ReadCard_C76, with the IVPV and JVPV rows sized by NIJVPV
		/// from ReadCard_C78. When the sum of NIJVPV is at least 1, it reads that many lines and
		/// advances idx by the same amount.
		/// </summary>
		public static void ReadCard_C79(ref Model model, ref int idx, List<string> strLines, string CardNo, IODiagnostic diag) {

			string[] strValues;
			string msg = "";
			int iErrCt = 0;
			string currentLine = strLines[idx];

			//Card 79 (vertical output profiles)
			int ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
			if (ilen > 2) {
				try {
					model.Dummy.IVPV = new int[model.Dummy.ISECVPV][];
					model.Dummy.JVPV = new int[model.Dummy.ISECVPV][];
					int nRow = 0;
					for (int k = 0; k < model.Dummy.ISECVPV; k++) {
						model.Dummy.IVPV[k] = new int[model.Dummy.NIJVPV[k]];
						model.Dummy.JVPV[k] = new int[model.Dummy.NIJVPV[k]];
						for (int ij = 0; ij < model.Dummy.NIJVPV[k]; ij++) {
							if (nRow++ > 0) ilen = InputUtilities.ParseDataLine(strLines[++idx], out strValues, out msg);
							model.Dummy.IVPV[k][ij] = Utilities.ParseInt(strValues[1], model.Dummy.IVPV[k][ij]);
							model.Dummy.JVPV[k][ij] = Utilities.ParseInt(strValues[2], model.Dummy.JVPV[k][ij]);
						}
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
